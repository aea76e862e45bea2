<?xml version="1.0" encoding="utf-8"?>
<!-- Turns a SCORM 2004 manifest, already rewritten by the converter, into an IMS Common Cartridge 1.0 manifest. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns="http://www.imsglobal.org/xsd/imscc/imscp_v1p1">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>

  <xsl:template match="/*[local-name()='manifest']">
    <xsl:variable name="organizations" select="*[local-name()='organizations']"/>
    <xsl:variable name="default" select="$organizations/*[local-name()='organization'][@identifier=$organizations/@default]"/>
    <xsl:variable name="organization" select="$default | $organizations/*[local-name()='organization'][not($default)][1]"/>
    <manifest identifier="{@identifier}">
      <metadata>
        <schema>IMS Common Cartridge</schema>
        <schemaversion>1.0.0</schemaversion>
      </metadata>
      <organizations>
        <organization identifier="{$organization/@identifier}" structure="rooted-hierarchy">
          <item identifier="root">
            <xsl:apply-templates select="$organization/*[local-name()='item']"/>
          </item>
        </organization>
      </organizations>
      <resources>
        <xsl:apply-templates select="*[local-name()='resources']/*[local-name()='resource']"/>
      </resources>
    </manifest>
  </xsl:template>

  <xsl:template match="*[local-name()='item']">
    <item identifier="{@identifier}">
      <xsl:copy-of select="@identifierref"/>
      <title><xsl:value-of select="*[local-name()='title']"/></title>
      <xsl:apply-templates select="*[local-name()='item']"/>
    </item>
  </xsl:template>

  <xsl:template match="*[local-name()='resource']">
    <resource identifier="{@identifier}" type="webcontent">
      <xsl:copy-of select="@href"/>
      <xsl:for-each select="*[local-name()='file']">
        <file href="{@href}"/>
      </xsl:for-each>
      <xsl:for-each select="*[local-name()='dependency']">
        <dependency identifierref="{@identifierref}"/>
      </xsl:for-each>
    </resource>
  </xsl:template>
</xsl:stylesheet>
